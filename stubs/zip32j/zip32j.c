/*
 * Stand-in for ZIP32J.dll, the Windows ZIP archiver library that ZipUtility.ZipArchive calls
 * through DllImport; it cannot be had on Linux. Only the three functions that ZipUtility calls,
 * with the types it declares. Zip hands the work to Debian's zip program.
 */
#include <spawn.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

extern char **environ;

static volatile int running = 0;

unsigned short ZipGetVersion(void)
{
	return 100;
}

/* Whether a Zip call is under way. */
int ZipGetRunning(void)
{
	return running;
}

/*
 * Reads the command line as ZipUtility writes it ("-rSju ARCHIVE FILE", a path in double quotes
 * where it holds a space), runs zip with the same switches less -S (Windows' system and hidden
 * files, which zip refuses), copies what zip prints into output up to its size, and returns
 * zip's exit code.
 */
long Zip(void *hwnd, const char *cmdline, char *output, int size)
{
	char *line = strdup(cmdline);
	char *argv[64];
	int argc = 0;
	argv[argc++] = "zip";
	for (char *p = line; *p && argc < 63; ) {
		while (*p == ' ')
			p++;
		if (!*p)
			break;
		char *end = *p == '"' ? strchr(++p, '"') : strchr(p, ' ');
		argv[argc] = p;
		p = end ? end + 1 : p + strlen(p);
		if (end)
			*end = '\0';
		if (argv[argc][0] == '-') {
			char *s = argv[argc], *d = argv[argc];
			for (; *s; s++)
				if (*s != 'S')
					*d++ = *s;
			*d = '\0';
			if (strcmp(argv[argc], "-") == 0)
				continue;
		}
		argc++;
	}
	argv[argc] = NULL;

	int pipefd[2], status = -1;
	posix_spawn_file_actions_t actions;
	pid_t pid;
	if (pipe(pipefd) != 0) {
		free(line);
		return -1;
	}
	posix_spawn_file_actions_init(&actions);
	posix_spawn_file_actions_adddup2(&actions, pipefd[1], 1);
	posix_spawn_file_actions_adddup2(&actions, pipefd[1], 2);
	posix_spawn_file_actions_addclose(&actions, pipefd[0]);
	running = 1;
	int spawned = posix_spawnp(&pid, "zip", &actions, NULL, argv, environ);
	posix_spawn_file_actions_destroy(&actions);
	close(pipefd[1]);

	int used = 0;
	char buffer[4096];
	ssize_t n;
	while ((n = read(pipefd[0], buffer, sizeof buffer)) > 0) {
		int room = size - 1 - used;
		if (output && room > 0) {
			memcpy(output + used, buffer, n < room ? n : room);
			used += n < room ? n : room;
		}
	}
	if (output && size > 0)
		output[used] = '\0';
	close(pipefd[0]);
	if (spawned == 0)
		waitpid(pid, &status, 0);
	running = 0;
	free(line);
	return spawned == 0 && WIFEXITED(status) ? WEXITSTATUS(status) : -1;
}
